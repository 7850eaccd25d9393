/*
 * A Windows Forms panel that lists annotation categories with a count and a checkbox for each,
 * shows replacement suggestions, and passes button clicks on as panel events or static handler
 * calls. InitializeProblemOverviews builds one row per configured display name.
 * SetEvaluationResults then fills in the counts, sets the checks, shows the list and ends the
 * in-progress state. Tick state is mirrored in the inherited CheckedAnnotationTypes list, and
 * RememberChecks and RestoreRememberedChecks save and reapply it by row index. Most UI-changing
 * methods go through InvokeMethod or re-post themselves with BeginInvoke when called off the
 * control's thread.
 */
using BradaRel.config;
using BradaRel.controllers;
using BradaRel.eventhandlers;
using BradaRel.model.documentobjects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BradaRel.panels
{
    /// <summary>
    /// User Control to show the annotations/problems with the document.
    /// </summary>
    public class StaveringPanel : AbstractPanel
    {
        /// <summary>
        /// Backing field for EvaluationInProgress. It is written on the calling thread before any
        /// UI update is queued.
        /// </summary>
        private bool _EvaluationInProgress;
        /// <summary>
        /// Positions of rows that were ticked when RememberChecks ran. RestoreRememberedChecks
        /// re-ticks by position, so the rows must still be in the same order and count.
        /// HasRememberedChecks depends only on this list.
        /// </summary>
        private List<int> CheckedRowIndexes = new List<int>();
        /// <summary>
        /// Re-entrancy flag for SetProblemOverviewChecked. It is true only while that method's loop
        /// is ticking or unticking rows.
        /// </summary>
        private bool settingProblemOverviewChecks;

        public StaveringPanel() : base()
        {
            // Records the vertical scrollbar's visibility at construction in the inherited
            // PreviousScrollBarVisible.
            PreviousScrollBarVisible = VerticalScroll.Visible;
        }

        public ListView ProblemOverview { get => problemOverview; }
        public override ListBox AlternativesOverview { get => alternativesOverview; }

        /// <summary>
        /// Shows or hides the category list together with its title and the clear, previous and
        /// next buttons.
        /// </summary>
        public override bool ProblemOverviewVisible
        {
            get { return problemOverview.Visible; }
            set
            {
                log.DebugFormat("ProblemOverviewVisible - set to {0}", value);
                problemOverview.Visible = value;
                problemOverviewTitle.Visible = value;
                btnClearMarkings.Visible = value;
                btnPrevAnnotation.Visible = value;
                btnNextAnnotation.Visible = value;
            }
        }

        public override bool EvaluationInProgress
        {
            get { return _EvaluationInProgress; }
            // The check button is disabled and the marquee progress bar shown for as long as the
            // value is true.
            set
            {
                log.DebugFormat("EvaluationInProgress - set to {0}", value);
                _EvaluationInProgress = value;
                InvokeMethod(() =>
                {
                    btnCheckDocument.Enabled = !value;
                    progressBar.Visible = value;
                    // Forces an immediate repaint so the bar appears before the evaluation work
                    // continues.
                    progressBar.Refresh();
                });
            }
        }

        /// <summary>
        /// Hiding the suggestions also empties them, so showing them again starts with an empty
        /// list until SetAlternatives runs.
        /// </summary>
        public override bool AlternativesOverviewVisible
        {
            get
            {
                return alternativesOverview.Visible;
            }
            set
            {
                log.DebugFormat("AlternativesOverviewVisible - set to {0}", value);
                alternativesOverview.Visible = value;
                alternativesLabel.Visible = value;
                btnReplace.Visible = value;
                btnReplaceAll.Visible = value;
                if (!value)
                {
                    alternativesOverview.Items.Clear();
                }
            }
        }

        public override void InitializeProblemOverviews(List<string> filter = null)
        {
            log.Debug("InitializeProblemOverviews");
            InvokeMethod(() =>
            {
                //Clear all entries
                problemOverview.Columns.Clear();
                problemOverview.Items.Clear();

                // Headers are hidden (HeaderStyle None), so these column names serve only as keys;
                // the widths still set the layout.
                problemOverview.Columns.Add("annotationType", "Category", 200);
                problemOverview.Columns.Add("annotationCount", "Amount", 50);

                //Add all types of annotations.
                foreach (string annotation in KTConfigController.GetConfiguration().GetAnnotationDisplayNames())
                {
                    // Each row holds the display name and a count of "0" until UpdateProblemCounts
                    // fills in a real number.
                    var item = new ListViewItem(new string[] { annotation, "0" });
                    item.Checked = false;
                    problemOverview.Items.Add(item);
                }
            });
        }

        public override void SetEvaluationResults(Dictionary<string, int> annotationTypeCounts, Dictionary<string, double> annotationTypeScores, bool overviewChecked, string languageLevel, IDocumentPanelController dpc)
        {
            log.Debug("SetEvaluationResults");
            // Order matters here: counts first, then checks, then visibility, and last
            // EvaluationInProgress = false, which re-enables the check button and hides the
            // progress bar.
            InvokeMethod(() =>
            {
                UpdateProblemCounts(annotationTypeCounts, annotationTypeScores);
                SetProblemOverviewChecked(overviewChecked);
                ProblemOverviewVisible = true;
                EvaluationInProgress = false;
            });
        }

        public override void ClearPanel()
        {
            log.Debug("ClearPanel");
            // When called off the UI thread, the call is queued with BeginInvoke and returns at
            // once, before anything is cleared.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => { ClearPanel(); }));
            }
            else
            {
                // Rows are kept and reset to a count of "0" and unticked, so the category list
                // does not need rebuilding.
                foreach (ListViewItem lvi in problemOverview.Items)
                {
                    lvi.SubItems[1].Text = "0";
                    lvi.Checked = false;
                }
                ProblemOverviewVisible = false;
                AlternativesOverview.Items.Clear();
                AlternativesOverviewVisible = false;
                // A clear also discards any saved checks, so a later RestoreRememberedChecks has
                // nothing to apply.
                ForgetRememberedChecks();
            }
        }

        public override void UpdateProblemCounts(Dictionary<string, int> annotationCounts, Dictionary<string, double> problemScores = null)
        {
            log.Debug("UpdateProblemCounts");
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => { UpdateProblemCounts(annotationCounts, problemScores); }));
            }
            else
            {
                KTConfiguration configuration = KTConfigController.GetConfiguration();
                foreach (ListViewItem lvi in problemOverview.Items)
                {
                    // The row text is a display name, so it is mapped back to its annotation type
                    // key. Rows with no matching type, or with a type missing from
                    // annotationCounts, keep their previous count. For example, with counts {T:
                    // 4}, only the row whose name maps to T changes, to "4".
                    string annotationType = configuration.GetAnnotationTypeFromDisplayName(lvi.SubItems[0].Text);
                    if(annotationType!=null && annotationCounts.ContainsKey(annotationType)) {
                        lvi.SubItems[1].Text = annotationCounts[annotationType].ToString();
                    }
                }
                problemOverview.Refresh();
            }
        }

        public override void SetProblemOverviewChecked(bool itemsChecked, bool force = false)
        {
            log.DebugFormat("SetProblemOverviewChecked - {0}", itemsChecked);
            // Setting a row raises ItemCheck before the row changes, and unticking the last row
            // makes that handler call this method again for the same row.
            if (settingProblemOverviewChecks)
            {
                return;
            }
            // The flag is cleared in finally, so an exception while ticking rows cannot leave
            // later calls returning early forever.
            settingProblemOverviewChecks = true;
            try
            {
                foreach (ListViewItem lvi in problemOverview.Items)
                {
                    lvi.Checked = itemsChecked;
                }
            }
            finally
            {
                settingProblemOverviewChecks = false;
            }
            // When a nested call returns early, it skips this step too, so only the outer call
            // updates the list. Ticking all rows fills the list with every configured type string
            // (keys, not display names); unticking all rows empties it.
            if(!itemsChecked)
            {
                CheckedAnnotationTypes.Clear();
            } else
            {
                CheckedAnnotationTypes = new List<string>(KTConfigController.GetConfiguration().GetAnnotationTypeStrings());
            }
        }

        public override void RememberChecks()
        {
            // Clearing first keeps indexes from an earlier save from mixing with the new ones.
            ForgetRememberedChecks();
            RememberedCheckedAnnotationTypes = new List<string>(CheckedAnnotationTypes);
            // The list of active types is emptied, but the checkboxes stay ticked. Only the copy
            // in RememberedCheckedAnnotationTypes keeps the saved selection.
            CheckedAnnotationTypes.Clear();
            foreach (ListViewItem lvi in problemOverview.Items)
            {
                if (lvi.Checked)
                {
                    CheckedRowIndexes.Add(lvi.Index);
                }
            }
        }

        public override void RestoreRememberedChecks()
        {
            // This only ticks the remembered rows; rows ticked since the save stay ticked.
            foreach(int index in CheckedRowIndexes)
            {
                problemOverview.Items[index].Checked = true;
            }
            CheckedAnnotationTypes = new List<string>(RememberedCheckedAnnotationTypes);
            // Restoring is one-shot: the saved state is discarded straight after it is applied.
            ForgetRememberedChecks();
        }

        public override bool HasRememberedChecks()
        {
            // If no row was ticked at save time, this returns false even though a types list was
            // copied.
            return CheckedRowIndexes.Count > 0;
        }

        public override void ForgetRememberedChecks()
        {
            RememberedCheckedAnnotationTypes.Clear();
            CheckedRowIndexes.Clear();
        }

        /// <summary>
        /// Fill the panel listbox with the supplied alternatives.
        /// </summary>
        public override void SetAlternatives(List<Alternative> alternatives)
        {
            log.DebugFormat("SetAlternatives - {0} alternatives", alternatives.Count);

            // Fill panel
            alternativesOverview.Items.Clear();
            // Only each Alternative's Value is shown. This method runs on the calling thread with
            // no InvokeRequired check.
            foreach (Alternative suggerare_alternative in alternatives)
            {
                alternativesOverview.Items.Add(suggerare_alternative.Value);
            }
        }

        public override void DisableUI(bool disable, bool allowEvaluation = false)
        {
            log.DebugFormat("AbstractPanel DisableUI {0}", disable);
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => { DisableUI(disable, allowEvaluation); }));
            }
            else
            {
                problemOverview.Enabled = !disable;
                btnPrevAnnotation.Enabled = !disable;
                btnNextAnnotation.Enabled = !disable;
                btnClearMarkings.Enabled = !disable;
                // allowEvaluation keeps only the check button usable. For example, disable = true
                // with allowEvaluation = true disables every control here except btnCheckDocument.
                btnCheckDocument.Enabled = !disable || allowEvaluation;
                alternativesOverview.Enabled = !disable;
                btnReplace.Enabled = !disable;
                btnReplaceAll.Enabled = !disable;
            }
        }

        private void problemOverview_SelectionChange(object sender, EventArgs e)
        {
            log.Debug("problemOverview_SelectionChange");
            // The cast relies on this handler being wired only to problemOverview's
            // SelectedIndexChanged.
            ListView lv = (ListView)sender;
            if (lv.SelectedItems.Count > 0)
            {
                //Unselect the item so the user is able to select it again later.
                lv.SelectedItems[0].Selected = false;
            }
        }

        private void btnCheckDocument_Click(object sender, EventArgs e)
        {
            // Existing markings are cleared before the correctness check event is raised.
            OnClearMarkings(this);
            OnCheckDocument(this, new DocCheckEventArgs(DocCheckEventArgs.CheckTypes.correctness));
        }

        private void btnClearMarkings_Click(object sender, EventArgs e)
        {
            OnClearMarkings(this);
        }

        private void btnReplace_Click(object sender, EventArgs e)
        {
            OnReplaceAnnotation(sender);
        }

        private void btnReplaceAll_Click(object sender, EventArgs e)
        {
            OnReplaceAllAnnotations(sender);
        }

        private void btnPrevAnnotation_Click(object sender, EventArgs e)
        {
            // Navigation goes to static handlers with a null argument, not through the panel's own
            // events.
            KTEventHandlers.btnPrevAnnotation_Click(null);
        }

        private void btnNextAnnotation_Click(object sender, EventArgs e)
        {
            KTEventHandlers.btnNextAnnotation_Click(null);
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true and it has been assigned.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls top to bottom: picture, progress bar, check button, category list,
        /// previous and next buttons, suggestions with their replace buttons, and the clear button.
        /// The previous and next buttons and the progress bar start hidden until
        /// ProblemOverviewVisible or EvaluationInProgress shows them.
        /// </summary>
        protected override void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StaveringPanel));
            this.problemOverviewTitle = new System.Windows.Forms.Label();
            this.problemOverview = new System.Windows.Forms.ListView();
            this.btnPrevAnnotation = new System.Windows.Forms.Button();
            this.btnNextAnnotation = new System.Windows.Forms.Button();
            this.btnClearMarkings = new System.Windows.Forms.Button();
            this.btnCheckDocument = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.alternativesOverview = new System.Windows.Forms.ListBox();
            this.alternativesLabel = new System.Windows.Forms.Label();
            this.btnReplace = new System.Windows.Forms.Button();
            this.btnReplaceAll = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // problemOverviewTitle
            // 
            this.problemOverviewTitle.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.problemOverviewTitle.Location = new System.Drawing.Point(3, 125);
            this.problemOverviewTitle.Name = "problemOverviewTitle";
            this.problemOverviewTitle.Size = new System.Drawing.Size(166, 22);
            this.problemOverviewTitle.TabIndex = 12;
            this.problemOverviewTitle.Text = "Problemen dy't fûn binne";
            this.problemOverviewTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // problemOverview
            // 
            this.problemOverview.CheckBoxes = true;
            this.problemOverview.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.problemOverview.FullRowSelect = true;
            this.problemOverview.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.problemOverview.HideSelection = false;
            this.problemOverview.Location = new System.Drawing.Point(0, 150);
            this.problemOverview.MultiSelect = false;
            this.problemOverview.Name = "problemOverview";
            this.problemOverview.Size = new System.Drawing.Size(255, 86);
            this.problemOverview.TabIndex = 13;
            this.problemOverview.UseCompatibleStateImageBehavior = false;
            this.problemOverview.View = System.Windows.Forms.View.Details;
            this.problemOverview.SelectedIndexChanged += problemOverview_SelectionChange;
            // 
            // btnPrevAnnotation
            // 
            this.btnPrevAnnotation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrevAnnotation.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrevAnnotation.Image = ((System.Drawing.Image)(resources.GetObject("btnPrevAnnotation.Image")));
            this.btnPrevAnnotation.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrevAnnotation.Location = new System.Drawing.Point(43, 242);
            this.btnPrevAnnotation.Name = "btnPrevAnnotation";
            this.btnPrevAnnotation.Size = new System.Drawing.Size(80, 30);
            this.btnPrevAnnotation.TabIndex = 14;
            this.btnPrevAnnotation.Text = "Foarrige";
            this.btnPrevAnnotation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPrevAnnotation.UseVisualStyleBackColor = true;
            this.btnPrevAnnotation.Visible = false;
            this.btnPrevAnnotation.Click += new System.EventHandler(this.btnPrevAnnotation_Click);
            // 
            // btnNextAnnotation
            // 
            this.btnNextAnnotation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNextAnnotation.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNextAnnotation.Image = global::BradaRel.Properties.Resources.arrow_right;
            this.btnNextAnnotation.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNextAnnotation.Location = new System.Drawing.Point(132, 242);
            this.btnNextAnnotation.Name = "btnNextAnnotation";
            this.btnNextAnnotation.Size = new System.Drawing.Size(80, 30);
            this.btnNextAnnotation.TabIndex = 15;
            this.btnNextAnnotation.Text = "Folgjende";
            this.btnNextAnnotation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNextAnnotation.UseVisualStyleBackColor = true;
            this.btnNextAnnotation.Visible = false;
            this.btnNextAnnotation.Click += new System.EventHandler(this.btnNextAnnotation_Click);
            // 
            // btnClearMarkings
            // 
            this.btnClearMarkings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClearMarkings.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClearMarkings.Image = global::BradaRel.Properties.Resources.delete_icon_small;
            this.btnClearMarkings.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClearMarkings.Location = new System.Drawing.Point(46, 458);
            this.btnClearMarkings.Name = "btnClearMarkings";
            this.btnClearMarkings.Size = new System.Drawing.Size(162, 30);
            this.btnClearMarkings.TabIndex = 16;
            this.btnClearMarkings.Text = "Wiskje markearringen";
            this.btnClearMarkings.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClearMarkings.UseVisualStyleBackColor = true;
            this.btnClearMarkings.Click += new System.EventHandler(this.btnClearMarkings_Click);
            // 
            // btnCheckDocument
            // 
            this.btnCheckDocument.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCheckDocument.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCheckDocument.Image = global::BradaRel.Properties.Resources.icon_evaluate_text_small;
            this.btnCheckDocument.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCheckDocument.Location = new System.Drawing.Point(76, 86);
            this.btnCheckDocument.Name = "btnCheckDocument";
            this.btnCheckDocument.Size = new System.Drawing.Size(109, 30);
            this.btnCheckDocument.TabIndex = 9;
            this.btnCheckDocument.Text = "Tekst hifkje";
            this.btnCheckDocument.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCheckDocument.UseVisualStyleBackColor = true;
            this.btnCheckDocument.Click += new EventHandler(btnCheckDocument_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(-1, -1);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(257, 57);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 8;
            this.pictureBox2.TabStop = false;
            // 
            // alternativesOverview
            // 
            this.alternativesOverview.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.alternativesOverview.FormattingEnabled = true;
            this.alternativesOverview.ItemHeight = 16;
            this.alternativesOverview.Location = new System.Drawing.Point(-1, 307);
            this.alternativesOverview.Name = "alternativesOverview";
            this.alternativesOverview.Size = new System.Drawing.Size(255, 100);
            this.alternativesOverview.TabIndex = 17;
            // 
            // alternativesLabel
            // 
            this.alternativesLabel.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.alternativesLabel.Location = new System.Drawing.Point(3, 282);
            this.alternativesLabel.Name = "alternativesLabel";
            this.alternativesLabel.Size = new System.Drawing.Size(166, 22);
            this.alternativesLabel.TabIndex = 18;
            this.alternativesLabel.Text = "Suggestjes";
            this.alternativesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnReplace
            // 
            this.btnReplace.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReplace.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReplace.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnReplace.Location = new System.Drawing.Point(8, 413);
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.Size = new System.Drawing.Size(115, 30);
            this.btnReplace.TabIndex = 19;
            this.btnReplace.Text = "Ferfang";
            this.btnReplace.UseVisualStyleBackColor = true;
            this.btnReplace.Click += new EventHandler(btnReplace_Click);
            // 
            // btnReplaceAll
            // 
            this.btnReplaceAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReplaceAll.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReplaceAll.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnReplaceAll.Location = new System.Drawing.Point(132, 413);
            this.btnReplaceAll.Name = "btnReplaceAll";
            this.btnReplaceAll.Size = new System.Drawing.Size(115, 30);
            this.btnReplaceAll.TabIndex = 20;
            this.btnReplaceAll.Text = "Ferfang oeral";
            this.btnReplaceAll.UseVisualStyleBackColor = true;
            this.btnReplaceAll.Click += new EventHandler(btnReplaceAll_Click);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(0, 57);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(256, 23);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 21;
            this.progressBar.Visible = false;
            // 
            // StaveringPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(260, 2);
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnReplaceAll);
            this.Controls.Add(this.btnReplace);
            this.Controls.Add(this.alternativesLabel);
            this.Controls.Add(this.alternativesOverview);
            this.Controls.Add(this.btnNextAnnotation);
            this.Controls.Add(this.btnPrevAnnotation);
            this.Controls.Add(this.problemOverview);
            this.Controls.Add(this.problemOverviewTitle);
            this.Controls.Add(this.btnClearMarkings);
            this.Controls.Add(this.btnCheckDocument);
            this.Controls.Add(this.pictureBox2);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(259, 2);
            this.Name = "StaveringPanel";
            this.Size = new System.Drawing.Size(260, 605);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shared logger for every instance of this panel.
        /// </summary>
        private static readonly diagnostics.ILog log = diagnostics.LogManager.GetLogger(typeof(StaveringPanel));
        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Button btnCheckDocument;
        private System.Windows.Forms.Button btnClearMarkings;
        private System.Windows.Forms.Label problemOverviewTitle;
        /// <summary>
        /// Checkbox list of annotation categories. Column 0 holds the display name and column 1 the
        /// count text.
        /// </summary>
        private System.Windows.Forms.ListView problemOverview;
        private System.Windows.Forms.Button btnPrevAnnotation;
        private System.Windows.Forms.Button btnNextAnnotation;
        /// <summary>
        /// Holds the Value strings of the current suggestions.
        /// </summary>
        private System.Windows.Forms.ListBox alternativesOverview;
        private System.Windows.Forms.Label alternativesLabel;
        private System.Windows.Forms.Button btnReplace;
        private System.Windows.Forms.Button btnReplaceAll;
        private System.Windows.Forms.ProgressBar progressBar;

        #endregion
    }
}
