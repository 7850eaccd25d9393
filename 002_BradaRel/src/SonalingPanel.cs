/*
 * Shows the result of a readability check in a side panel. The check button raises a
 * document-check event and disables itself. The results later come back through
 * SetEvaluationResults, which fills the per-category counts, checks every row, shows the measured
 * level and re-enables the button. ClearPanel resets the counts and hides the results area again.
 * InitializeProblemOverviews has to run first, because UpdateProblemCounts only writes counts into
 * rows that already exist. It finds each row by mapping the row's display name back to an
 * annotation type. CheckedAnnotationTypes from the base panel is replaced or cleared whenever the
 * check state of all rows is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using BradaRel.config;
using BradaRel.controllers;
using BradaRel.eventhandlers;
using BradaRel.panels;
using BradaRel.Properties;

namespace BradaRel
{
    public class SonalingPanel : AbstractPanel
    {
        /// <summary>
        /// Backing field for EvaluationInProgress. While it is true the check button stays
        /// disabled, so a second check cannot start until results arrive or something resets the
        /// flag.
        /// </summary>
        private bool _EvaluationInProgress;

        /// <summary>
        /// Get the current readability overview.
        /// </summary>
        public ListView ProblemOverview
        {
            get { return problemOverview; }
        }

        /// <summary>
        /// Get or set if we want to show the problem overview.
        /// </summary>
        public override bool ProblemOverviewVisible
        {
            get { return problemOverview.Visible; }
            set
            {
                // These five controls are shown and hidden together. The designer starts both
                // level labels hidden, so the measured level appears only once this is set to
                // true.
                problemOverview.Visible = value;
                problemOverviewTitle.Visible = value;
                btnClearMarkings.Visible = value;
                lblLanguageLevel.Visible = value;
                lblDisplayLanguageLevel.Visible = value;
            }
        }
        /// <summary>
        /// Get or set if we are evaluating a document.
        /// </summary>
        public override bool EvaluationInProgress
        {
            get { return _EvaluationInProgress; }
            set
            {
                _EvaluationInProgress = value;
                btnCheckDocument.Enabled = !value;
            }
        }

        public override string DesiredLanguageLevel
        {
            // The combo box is a DropDownList, so its Text is the selected entry (A1 to C2) or
            // empty when nothing is selected.
            get { return desiredLevelComboBox.Text; }
            set { this.desiredLevelComboBox.SelectedItem = value; }
        }

        public SonalingPanel() : base()
        {
        }

        /// <summary>
        /// Fill the problem overview with the configured annotation types.
        /// </summary>
        public override void InitializeProblemOverviews(List<string> filter = null)
        {
            // Each call appends two columns and one row per configured display name, so a second
            // call adds a further set of both.
            problemOverview.Columns.Add("annotationType", "Category", 200);
            problemOverview.Columns.Add("annotationCount", "Amount", 50);
            foreach (string annotationDisplayName in KTConfigController.GetConfiguration().GetAnnotationDisplayNames())
            {
                // Column 0 holds the display name, which UpdateProblemCounts later maps back to an
                // annotation type. Column 1 holds the count as text and starts at "0".
                ListViewItem problemOverviewItem = new ListViewItem(new string[] { annotationDisplayName, "0" });
                problemOverviewItem.Checked = false;
                problemOverview.Items.Add(problemOverviewItem);
            }
        }

        /// <summary>
        /// Set evaluation results and update the panel.
        /// </summary>
        public override void SetEvaluationResults(Dictionary<string, int> annotationTypeCounts, Dictionary<string, double> annotationTypeScores, bool overviewChecked, string languageLevel, IDocumentPanelController dpc)
        {
            // All five steps run inside one InvokeMethod call in this order: counts, check state,
            // measured level, making the results visible, and finally re-enabling the check
            // button.
            InvokeMethod(() =>
            {
                UpdateProblemCounts(annotationTypeCounts, annotationTypeScores);
                SetProblemOverviewChecked(overviewChecked);
                FillLanguageLevel(languageLevel);
                ProblemOverviewVisible = true;
                EvaluationInProgress = false;
            });
        }

        /// <summary>
        /// Clear panel state.
        /// </summary>
        public override void ClearPanel()
        {
            // Clear the problem ListView.
            foreach (ListViewItem problemOverviewItem in problemOverview.Items)
            {
                // Counts go back to "0" and the checkboxes are cleared, but the rows themselves
                // stay for the next evaluation.
                problemOverviewItem.SubItems[1].Text = "0";
                problemOverviewItem.Checked = false;
            }
            ProblemOverviewVisible = false;
        }

        /// <summary>
        /// Update annotation type counts in the problemOverview list.
        /// </summary>
        /// <param name="annotationCounts">Annotation type, Count</param>
        public override void UpdateProblemCounts(Dictionary<string, int> annotationCounts, Dictionary<string, double> problemScores = null)
        {
            // Update values in the problemOverview
            var config = KTConfigController.GetConfiguration();
            foreach (ListViewItem item in problemOverview.Items)
            {
                // A row keeps its previous count when its display name maps to no type or when the
                // dictionary has no entry for that type. For example, counts {"typeA": 3} change
                // only the row whose display name maps to "typeA".
                string annotationType = config.GetAnnotationTypeFromDisplayName(item.SubItems[0].Text);
                if (annotationType != null && annotationCounts.ContainsKey(annotationType))
                {
                    item.SubItems[1].Text = annotationCounts[annotationType].ToString();
                }
            }
            // Refresh repaints the list so the changed sub-item texts show at once.
            problemOverview.Refresh();
        }

        /// <summary>
        /// Set the checked state of all problemOverview items.
        /// </summary>
        /// <param name="force">Do not toggle remebered annotations.</param>
        public override void SetProblemOverviewChecked(bool itemsChecked, bool force = false)
        {
            // Every row gets the same state. The checked-type list is then rebuilt from all
            // configured types, or emptied, so it matches the checkboxes.
            foreach (ListViewItem item in problemOverview.Items)
            {
                item.Checked = itemsChecked;
            }
            if (!itemsChecked)
            {
                CheckedAnnotationTypes.Clear();
            }
            else
            {
                CheckedAnnotationTypes = new List<string>(KTConfigController.GetConfiguration().GetAnnotationTypeStrings());
            }
        }

        #region Checkbox controls

        /// <summary>
        /// Remember the current checked state.
        /// </summary>
        public override void RememberChecks()
        {
            // not supported
        }

        /// <summary>
        /// Restore to the remembered checked state.
        /// </summary>
        public override void RestoreRememberedChecks()
        {
            // not supported
        }

        #endregion

        /// <summary>
        /// Fill the label with the measured level.
        /// </summary>
        /// <param name="level">The level string (for example A1).</param>
        protected override void FillLanguageLevel(string level)
        {
            this.lblDisplayLanguageLevel.Text = level;
        }

        #region Action eventhandlers

        private void problemOverview_SelectionChange(object sender, EventArgs e)
        {
            ListView listView = (ListView)sender;
            // Any row the user clicks is deselected straight away, so rows never stay highlighted.
            // This does not touch the checkboxes, which are separate from selection.
            if (listView.SelectedItems.Count > 0)
            {
                // Sometimes the user clicks on an item causing it to get selected, this doesn't happen from within our code.
                // Deselect any selected items.
                listView.SelectedItems[0].Selected = false;
            }
        }

        private void btnCheckDocument_Click(object sender, EventArgs e)
        {
            // Raises a check of type readability. The button is disabled only when something sets
            // EvaluationInProgress to true.
            OnCheckDocument(this, new DocCheckEventArgs(DocCheckEventArgs.CheckTypes.readability));
        }

        private void btnClearMarkings_Click(object sender, EventArgs e)
        {
            // Hands the request to OnClearMarkings, which receives this panel as the sender.
            OnClearMarkings(this);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Forzeer het sluiten van de paginabrede gebruikerscontrole.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer component container (when one exists) before the base class
            // disposes the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Vereiste methode voor Designer-ondersteuning. Wijzig de inhoud van de methode niet in de code-editor.
        /// </summary>
        protected override void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BradaRel.SonalingPanel));
            this.problemOverviewTitle = new System.Windows.Forms.Label();
            this.problemOverview = new System.Windows.Forms.ListView();
            this.btnPrevAnnotation = new System.Windows.Forms.Button();
            this.btnNextAnnotation = new System.Windows.Forms.Button();
            this.btnClearMarkings = new System.Windows.Forms.Button();
            this.btnCheckDocument = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblLanguageLevel = new System.Windows.Forms.Label();
            this.lblDisplayLanguageLevel = new System.Windows.Forms.Label();
            this.desiredLevelLabel = new System.Windows.Forms.Label();
            this.desiredLevelComboBox = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // problemOverviewTitle
            // 
            this.problemOverviewTitle.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.problemOverviewTitle.Location = new System.Drawing.Point(3, 177);
            this.problemOverviewTitle.Name = "problemOverviewTitle";
            this.problemOverviewTitle.Size = new System.Drawing.Size(166, 22);
            this.problemOverviewTitle.TabIndex = 12;
            this.problemOverviewTitle.Text = "Problems found:";
            this.problemOverviewTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // problemOverview
            // 
            this.problemOverview.CheckBoxes = true;
            this.problemOverview.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.problemOverview.FullRowSelect = true;
            this.problemOverview.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.problemOverview.Location = new System.Drawing.Point(0, 202);
            this.problemOverview.MultiSelect = false;
            this.problemOverview.Name = "problemOverview";
            this.problemOverview.Size = new System.Drawing.Size(255, 125);
            this.problemOverview.TabIndex = 13;
            this.problemOverview.UseCompatibleStateImageBehavior = false;
            this.problemOverview.View = System.Windows.Forms.View.Details;
            this.problemOverview.SelectedIndexChanged += new System.EventHandler(this.problemOverview_SelectionChange);
            // 
            // btnPrevAnnotation
            // 
            this.btnPrevAnnotation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrevAnnotation.Image = ((System.Drawing.Image)(resources.GetObject("btnPrevAnnotation.Image")));
            this.btnPrevAnnotation.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrevAnnotation.Location = new System.Drawing.Point(99, 445);
            this.btnPrevAnnotation.Name = "btnPrevAnnotation";
            this.btnPrevAnnotation.Size = new System.Drawing.Size(23, 23);
            this.btnPrevAnnotation.TabIndex = 14;
            this.btnPrevAnnotation.UseVisualStyleBackColor = true;
            this.btnPrevAnnotation.Visible = false;
            // 
            // btnNextAnnotation
            // 
            this.btnNextAnnotation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNextAnnotation.Image = global::BradaRel.Properties.Resources.arrow_right;
            this.btnNextAnnotation.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNextAnnotation.Location = new System.Drawing.Point(132, 445);
            this.btnNextAnnotation.Name = "btnNextAnnotation";
            this.btnNextAnnotation.Size = new System.Drawing.Size(23, 23);
            this.btnNextAnnotation.TabIndex = 15;
            this.btnNextAnnotation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNextAnnotation.UseVisualStyleBackColor = true;
            this.btnNextAnnotation.Visible = false;
            // 
            // btnClearMarkings
            // 
            this.btnClearMarkings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClearMarkings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClearMarkings.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClearMarkings.Image = global::BradaRel.Properties.Resources.delete_icon_small;
            this.btnClearMarkings.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClearMarkings.Location = new System.Drawing.Point(54, 647);
            this.btnClearMarkings.Name = "btnClearMarkings";
            this.btnClearMarkings.Size = new System.Drawing.Size(148, 30);
            this.btnClearMarkings.TabIndex = 16;
            this.btnClearMarkings.Text = global::BradaRel.Properties.Resources.RemoveMarkings;
            this.btnClearMarkings.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClearMarkings.UseVisualStyleBackColor = true;
            this.btnClearMarkings.Click += new System.EventHandler(this.btnClearMarkings_Click);
            // 
            // btnCheckDocument
            // 
            this.btnCheckDocument.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCheckDocument.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCheckDocument.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCheckDocument.Image = global::BradaRel.Properties.Resources.icon_evaluate_text_small;
            this.btnCheckDocument.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCheckDocument.Location = new System.Drawing.Point(11, 78);
            this.btnCheckDocument.Name = "btnCheckDocument";
            this.btnCheckDocument.Size = new System.Drawing.Size(123, 30);
            this.btnCheckDocument.TabIndex = 9;
            this.btnCheckDocument.Text = global::BradaRel.Properties.Resources.EvaluateText;
            this.btnCheckDocument.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCheckDocument.UseVisualStyleBackColor = true;
            this.btnCheckDocument.Click += new System.EventHandler(this.btnCheckDocument_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox2.Image = global::BradaRel.Properties.Resources.sonaling_sidebar_logo;
            this.pictureBox2.Location = new System.Drawing.Point(-1, -1);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Padding = new System.Windows.Forms.Padding(15, 10, 15, 10);
            this.pictureBox2.Size = new System.Drawing.Size(257, 57);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox2.TabIndex = 8;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pictureBox1.Image = global::BradaRel.Properties.Resources.logo_provincieCalrania_groot;
            this.pictureBox1.Location = new System.Drawing.Point(0, 695);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Padding = new System.Windows.Forms.Padding(15, 10, 15, 10);
            this.pictureBox1.Size = new System.Drawing.Size(255, 83);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // lblLanguageLevel
            // 
            this.lblLanguageLevel.AutoSize = true;
            this.lblLanguageLevel.Font = new System.Drawing.Font("Lato", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLanguageLevel.Location = new System.Drawing.Point(8, 129);
            this.lblLanguageLevel.Name = "lblLanguageLevel";
            this.lblLanguageLevel.Size = new System.Drawing.Size(183, 19);
            this.lblLanguageLevel.TabIndex = 17;
            this.lblLanguageLevel.Text = "Measured language level:";
            this.lblLanguageLevel.Visible = false;
            // 
            // lblDisplayLanguageLevel
            // 
            this.lblDisplayLanguageLevel.AutoSize = true;
            this.lblDisplayLanguageLevel.Font = new System.Drawing.Font("Lato", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDisplayLanguageLevel.Location = new System.Drawing.Point(195, 126);
            this.lblDisplayLanguageLevel.Name = "lblDisplayLanguageLevel";
            this.lblDisplayLanguageLevel.Size = new System.Drawing.Size(50, 23);
            this.lblDisplayLanguageLevel.TabIndex = 18;
            this.lblDisplayLanguageLevel.Text = "-";
            this.lblDisplayLanguageLevel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblDisplayLanguageLevel.Visible = false;
            // 
            // desiredLevelLabel
            // 
            this.desiredLevelLabel.AutoSize = true;
            this.desiredLevelLabel.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.desiredLevelLabel.Location = new System.Drawing.Point(140, 85);
            this.desiredLevelLabel.Name = "desiredLevelLabel";
            this.desiredLevelLabel.Size = new System.Drawing.Size(55, 16);
            this.desiredLevelLabel.TabIndex = 19;
            this.desiredLevelLabel.Text = "on level";
            // 
            // desiredLevelComboBox
            // 
            this.desiredLevelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.desiredLevelComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.desiredLevelComboBox.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.desiredLevelComboBox.FormattingEnabled = true;
            this.desiredLevelComboBox.Items.AddRange(new object[] {
            "A1",
            "A2",
            "B1",
            "B2",
            "C1",
            "C2"});
            this.desiredLevelComboBox.Location = new System.Drawing.Point(195, 82);
            this.desiredLevelComboBox.Name = "desiredLevelComboBox";
            this.desiredLevelComboBox.Size = new System.Drawing.Size(40, 24);
            this.desiredLevelComboBox.TabIndex = 20;
            // 
            // SonalingPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.desiredLevelComboBox);
            this.Controls.Add(this.desiredLevelLabel);
            this.Controls.Add(this.lblDisplayLanguageLevel);
            this.Controls.Add(this.lblLanguageLevel);
            this.Controls.Add(this.btnNextAnnotation);
            this.Controls.Add(this.btnPrevAnnotation);
            this.Controls.Add(this.problemOverview);
            this.Controls.Add(this.problemOverviewTitle);
            this.Controls.Add(this.btnClearMarkings);
            this.Controls.Add(this.btnCheckDocument);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.MinimumSize = new System.Drawing.Size(255, 2);
            this.Name = "SonalingPanel";
            this.Size = new System.Drawing.Size(255, 778);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Button btnCheckDocument;
        private System.Windows.Forms.Button btnClearMarkings;
        private System.Windows.Forms.Label problemOverviewTitle;
        /// <summary>
        /// Exposed through ProblemOverview. The designer enables checkboxes, full-row selection and
        /// single selection, and hides the header.
        /// </summary>
        private System.Windows.Forms.ListView problemOverview;
        /// <summary>
        /// Both annotation navigation buttons start hidden in the designer, and
        /// ProblemOverviewVisible does not change them.
        /// </summary>
        private System.Windows.Forms.Button btnPrevAnnotation;
        private System.Windows.Forms.Button btnNextAnnotation;
        private System.Windows.Forms.Label lblLanguageLevel;
        private System.Windows.Forms.Label lblDisplayLanguageLevel;
        private Label desiredLevelLabel;
        private ComboBox desiredLevelComboBox;
        #endregion
    }
}
