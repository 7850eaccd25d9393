/*
 * Shows one category of problems as a header row (toggle, collapse arrow, title with count,
 * previous and next buttons) above a problems grid, and passes user actions on by category key.
 * The constructor resolves the display name, links the grid to this panel and to the tri-state
 * toggle, and can strip the header for a non-interactive layout. Counts come in through
 * UpdateProblemCounts, which refreshes the grid first and then reads the title total from it.
 * DisableUI and UpdateTitle move themselves onto the UI thread with BeginInvoke, so they can be
 * called from any thread but take effect later.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BradaRel.config;
using BradaRel.controllers;
using BradaRel.diagnostics;
using BradaRel.eventhandlers;
using BradaRel.Properties;

namespace BradaRel.panels.problemoverviews
{
    public partial class ProblemOverviewPanel : UserControl, IDisable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ProblemOverviewPanel));

        /// <summary>
        /// Raw category key; it is sent with previous and next clicks and written to the log.
        /// </summary>
        private string category;
        private string categoryDisplayName;
        /// <summary>
        /// Set by DisableUI; while true, previous, next and collapse clicks do nothing.
        /// </summary>
        private bool disabledUI;
        private bool showInteractiveElements = true;

        public ProblemOverviewPanel(string category, bool showInteractiveElements = true)
        {
            InitializeComponent();
            this.category = category;
            this.showInteractiveElements = showInteractiveElements;

            // A missing or empty configured display name falls back to the raw category key.
            if (KTConfigController.GetConfiguration().CategoryDisplayNames.ContainsKey(category))
            {
                categoryDisplayName = KTConfigController.GetConfiguration().CategoryDisplayNames[category];
            }
            if (String.IsNullOrEmpty(categoryDisplayName))
            {
                categoryDisplayName = category;
            }

            // showInteractiveElements must already be assigned here, because it chooses the title
            // format.
            UpdateTitle(0);
            ProblemOverviewToggle.ToggleChange += KTEventHandlers.problemsGridToggle_ToggleChange;
            // The grid gets a back-reference to this panel and is then handed the header toggle.
            ProblemsGrid.ParentPanel = this;
            ProblemsGrid.ConnectOverviewToggle(ProblemOverviewToggle);
            // Hiding comes after the wiring, so the toggle stays connected to the grid even though
            // it is never shown.
            if (!showInteractiveElements)
            {
                hideInteractiveElements();
            }
        }

        public IProblemOverview ProblemsGrid        { get { return problemsGrid; } }

        public IProblemOverviewToggle ProblemOverviewToggle { get { return problemsGridToggle; } }


        public void UpdateProblemCounts(Dictionary<string, int> annotationCounts)
        {
            ProblemsGrid.UpdateDisplayInfoCounts(annotationCounts);
            // The grid must be updated first, because the title reads TotalProblemCount from it
            // afterwards.
            UpdateTitle(ProblemsGrid.TotalProblemCount);
        }


        public void UpdateProblemOverviewToggle()
        {
            // Maps the checked count to the toggle's three states: none checked turns it off, as
            // many as AnnotationTypes turns it on, and anything else is intermediate, so 1 of 3
            // checked shows intermediate.
            int checkedNamesCount = ProblemsGrid.GetCheckedAnnotationNames().Count;
            if (checkedNamesCount == 0)
            {
                problemsGridToggle.Off();
                log.InfoFormat("UpdateProblemOverviewToggle - category: '{0}', toggle off", category);
            }
            else if (checkedNamesCount == ProblemsGrid.AnnotationTypes.Count)
            {
                problemsGridToggle.On();
                log.InfoFormat("UpdateProblemOverviewToggle - category: '{0}', toggle on", category);
            }
            else
            {
                problemsGridToggle.Intermediate();
                log.InfoFormat("UpdateProblemOverviewToggle - category: '{0}', toggle intermediate", category);
            }
        }

        public void Clear()
        {
            ProblemsGrid.Clear();
            UpdateTitle(0);
        }

        public void DisableUI(bool disable)
        {
            // Off the UI thread the call is queued and re-enters on the UI thread, so the caller
            // returns before the state has changed.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() => DisableUI(disable)));
            }
            else
            {
                this.disabledUI = disable;
                problemsGridToggle.Enabled = !disable;

                // The grid is disabled only when its concrete type implements IDisable; otherwise
                // only the toggle and the click guards change.
                if (ProblemsGrid is IDisable)
                {
                    ((IDisable)ProblemsGrid).DisableUI(disable);
                }
            }
        }


        public void SetELearning(ELearningParams eLearning)
        {
            problemsGrid?.SetELearning(eLearning);
        }

        public bool ShowOnlyTheseAnnotationTypes(List<string> filter)
        {
            // Hides the grid when no filtered type matches, and returns the result so the caller
            // can hide the whole panel too.
            bool matchingProblemsPresent = ProblemsGrid.ShowOnlyTheseAnnotationTypes(filter);
            ProblemsGrid.Visible = matchingProblemsPresent;
            return matchingProblemsPresent;
        }

        public void SetHeightProblemsGrid(int height)
        {
            // Height is set only when the grid is a DataGridView; for any other implementation the
            // call does nothing.
            if (ProblemsGrid is DataGridView)
            {
                ((DataGridView)ProblemsGrid).Height = height;
            }
        }

        /// <summary>
        /// .NET scales MaximumSize with the bounds; Mono does not, so the row would stay narrower
        /// than its scaled controls and cut off btnNext.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            if (Type.GetType("Mono.Runtime") != null)
            {
                // Scales this panel and the grid to the same limit; at factor 1.25 the designer's
                // 244 x 5000 becomes 305 x 6250.
                MaximumSize = problemsGrid.MaximumSize = Size.Round(new SizeF(MaximumSize.Width * factor.Width, MaximumSize.Height * factor.Height));
            }
            base.ScaleControl(factor, specified);
        }

        public int GetRowHeight()
        {
            return ProblemsGrid.GetRowHeight();
        }

        public int GetHeaderHeight()
        {
            if (ProblemsGrid is Control)
            {
                // The header is whatever the grid does not cover; with the designer sizes, 103 -
                // 65 = 38, which is the grid's own top.
                return this.Height - ((Control)ProblemsGrid).Height;
            }
            else
            {
                return this.Height;
            }
        }


        private void UpdateTitle(int problemsTotal)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() => UpdateTitle(problemsTotal)));
                return;
            }
            if (showInteractiveElements)
            {
                // Two spaces separate name and count, so display name Cat with 3 problems gives
                // Cat  (3); the accessible texts repeat it so the count is announced.
                categoryLabel.Text = categoryDisplayName + "  (" + problemsTotal + ")";
                categoryLabel.AccessibleName = categoryLabel.Text;
                categoryLabel.AccessibleDescription = categoryLabel.Text;
            } else
            {
                categoryLabel.Text = categoryDisplayName;
            }
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            if (!disabledUI)
            {
                KTEventHandlers.btnPrevAnnotation_Click(category);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (!disabledUI)
            {
                KTEventHandlers.btnNextAnnotation_Click(category);
            }
        }

        private void collapsePictureBox_Click(object sender, EventArgs e)
        {
            if (!disabledUI)
            {
                // Collapsing hides only the grid; the arrow points down when open and right when
                // collapsed.
                ProblemsGrid.Visible = !ProblemsGrid.Visible;
                if (ProblemsGrid.Visible)
                {
                    collapsePictureBox.Image = Resources.arrow_down_48px_128;
                }
                else
                {
                    collapsePictureBox.Image = Resources.arrow_right_48px_128;
                }
            }
        }


        private void categoryLabel_Click(object sender, EventArgs e)
        {
            // The label forwards to the collapse handler only in interactive mode, where the
            // disabled check still applies.
            if (showInteractiveElements)
            {
                collapsePictureBox_Click(sender, e);
            }
        }

        private void hideInteractiveElements()
        {
            // With the header hidden, the grid moves up from Y 38 to Y 1 so no empty band is left
            // above it.
            Point start = problemsGrid.Location;
            start.Y = 1;
            problemsGrid.Location = start;
            btnNext.Visible = false;
            btnPrev.Visible = false;
            problemsGridToggle.Visible = false;
            collapsePictureBox.Visible = false;

            problemsGridToggle.Size = new Size(0, 0);
            collapsePictureBox.Size = new Size(0, 0);
            categoryLabel.Size = new Size(0, 0);
            categoryLabel.Visible = false; 
        }

    }
}
